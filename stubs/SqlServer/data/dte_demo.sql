-- Demo data for the electronic documents: the exchange e-mail of the demo clients in the SII's registry.
INSERT INTO contribuyente_electronico VALUES ('96511222-7', 'Casino Los Andes Ltda.', 'dte@losandes.example'),
 ('77345678-K', 'Colegio San Martín S.A.', 'facturas@sanmartin.example');
